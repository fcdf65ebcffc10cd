/// <summary>
/// Search-node record: wraps a map block (Block and MapBlock return the same field), links back to
/// the square it was reached from through Parent, and holds settable G, H and F values that nothing
/// here computes.
/// </summary>
public class AstarSquare {
    private readonly IBlock block;

    public AstarSquare(IBlock block, AstarSquare parent) {
        this.block = block;
        this.Parent = parent;
    }

    public IBlock Block {
        get { return block; }
    }

    public AstarSquare Parent { get; set; }


    public IBlock MapBlock {
        get { return this.block; }
    }

    public float G { get; set; }

    public float H { get; set; }

    public float F { get; set; }
}
