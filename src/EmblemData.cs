/*
 * Describes a team emblem as base, top, center and bottom layers chosen by id; the base, top (two
 * colours) and bottom layers carry colours, and the center has none.
 */
using UnityEngine;

public class EmblemData
{
    public string teamName;
    public string baseId;
    public Color baseColor;
    public string topId;
    public Color topColor01;
    public Color topColor02;
    public string centerId;
    public string bottomId;
    public Color bottomColor;
}
