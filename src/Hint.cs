/*
 * Hint entry built either from a type and count, or from a single equipment item.
 */
using UnityEngine;

public class Hint
{
    public HintType type;
    public int count;
    public Equipment equipment;

    public Hint() { }
    public Hint(HintType type, int count)
    {
        this.type = type;
        this.count = count;
    }
    public Hint(Equipment equipment) {
        this.equipment = equipment;
    }
}
