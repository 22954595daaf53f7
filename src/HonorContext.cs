/// <summary>
/// Context that opens the HonorView UI when pushed onto ContextManager.
/// </summary>
public class HonorContext : Pelvavik.BaseContext
{
	public HonorContext() : base(Pelvavik.UIType.HonorView)
	{
		
	}
}
