/*
 * Remembers which board square this spikes object was placed on, set by Init.
 */
using UnityEngine;

public class SpikesTile : MonoBehaviour
{
    public SquareIndex index { get; private set; }

    public void Init(SquareIndex index)
    {
        this.index = index;
    }
}
