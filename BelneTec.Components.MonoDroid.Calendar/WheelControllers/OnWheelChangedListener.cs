namespace BelneTec.Components.MonoDroid.WheelControllers
{
	/// <summary>
	/// 滾輪目前項目改變時的通知
	/// </summary>
	public interface OnWheelChangedListener
	{
		/// <summary>
		/// wheel 的目前項目由 oldValue 變為 newValue (皆為項目索引)
		/// </summary>
		void onChanged (WheelView wheel, int oldValue, int newValue);
	}
}
