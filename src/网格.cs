/// <summary>
/// Plain data: two integer coordinates and one boolean flag.
/// </summary>
public class 网格{
    public int x;
    public int y;
    public bool c;
}
