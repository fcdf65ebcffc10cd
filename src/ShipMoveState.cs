/// <summary>
/// Holds a ship's movement state and the one before the last Set. Reset restores that earlier
/// state, and the constructor sets both to the same value.
/// </summary>
public class ShipMoveState
{
    public enum Type
    {
        Stay,
        Move,
        Brake
    };

    public ShipMoveState(Type arg)
    {
        prevValue = currentValue = arg;
    }

    public ShipMoveState() : this(Type.Stay)
    {
    }

    public Type current
    {
        get { return currentValue; }
    }

    public Type prev
    {
        get { return prevValue; }
    }

    public void Set(Type arg)
    {
        prevValue = currentValue;
        currentValue = arg;
    }

    public void Reset()
    {
        currentValue = prevValue;
    }

    private Type currentValue;
    private Type prevValue;
}
