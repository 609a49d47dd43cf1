/*
 * Small holders that pair two values with public, mutable fields and no behaviour. They are
 * classes, so every reference to one instance sees the same values.
 */
using UnityEngine;

public class IntIntPair
{
    public int num0;
    public int num1;
}

public class IntFloatPair
{
    public int num0;
    public float rate1;
}

public class FloatIntPair
{
    public float rate0;
    public int num1;
}

public class FloatFloatPair
{
    public float rate0;
    public float rate1;
}

public class GameObjectIntPair
{
    public GameObject go;
    public int index;
}
