/// <summary>
/// Something the controller can move through.
/// </summary>
public interface IGUINavigatable
{
}
