using System.Collections.Generic;

namespace Norvatec.Util {
    // A bag of outcomes drawn without replacement, so that the hits come at the given rate.
    public class RandomPool {
        const int PoolSize = 10;

        private float probability;
        private List<bool> pool = new List<bool>();

        public RandomPool(float probability) {
            this.probability = probability;
        }

        public bool Next() {
            if (pool.Count == 0) {
                int numHits = UnityEngine.Mathf.RoundToInt(probability * PoolSize);
                for (int i = 0; i < PoolSize; i++) {
                    pool.Add(i < numHits);
                }
            }

            int index = UnityEngine.Random.Range(0, pool.Count);
            bool result = pool[index];
            pool.RemoveAt(index);
            return result;
        }
    }
}
