namespace VelviDex.COM
{
	/// <summary>
	/// 消息类型
	/// </summary>
	public enum MessType
	{
		CommentMess,
		FileMess,
		WebMess,
		SysMess
	}
}
