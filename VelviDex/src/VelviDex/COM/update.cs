namespace VelviDex.COM
{
	/// <summary>
	/// update 的摘要说明。
	/// </summary>
	public class update
	{
		/// <summary>
		/// Public and empty; an update carries no state.
		/// </summary>
		public update()
		{
        }
	}
}
