/*
 * Holds a title string and an integer area number as public fields, with no behaviour.
 */
using UnityEngine;

public class AreaCellData
{
    public string Title;
    public int AreaNo;
}
