namespace Norvatec.Util
{
    public static class Functions
    {
        // Adds delta to value, wrapping around inside [min, max].
        public static int WrappedIncrease(int value, int delta, int min, int max)
        {
            int range = max - min + 1;
            return ((value - min + delta) % range + range) % range + min;
        }
    }
}
