namespace CaldeRia.Core.Providers
{
	/// <summary>
	/// 可以被重建的对象将应实现这个接口
	/// </summary>
	public interface IRefreshable
	{
		/// <summary>
		/// 重建当前对象
		/// </summary>
		void Refresh();
	}

}
