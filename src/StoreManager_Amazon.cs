/// <summary>
/// An extension to StoreManager_None, that compiles
/// for the Amazon platform.
/// </summary>
public class StoreManager_Amazon : StoreManager_None
{

}
