/*
 * Base for move arrows; it adds pass-receiver and opponent lists that subclasses rebuild.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class MoveBaseArrow : BaseArrow
{
    public List<Player> currentReceiverList { get; protected set; }
    public List<Player> currentOpponentList { get; protected set; }
}
