namespace BelneTec.Components.MonoDroid.WheelControllers
{
	/// <summary>
	/// 數字滾輪的項目：min 到 max (含) 的每個整數
	/// </summary>
	public class NumberWheelAdapter
	{
		int minValue;
		int maxValue;

		/// <summary>
		/// 預設 0 到 9
		/// </summary>
		public NumberWheelAdapter ()
			: this (0, 9)
		{
		}

		public NumberWheelAdapter (int minValue, int maxValue)
		{
			this.minValue = minValue;
			this.maxValue = maxValue;
		}

		/// <summary>
		/// 項目數
		/// </summary>
		public int GetItemsCount ()
		{
			return maxValue - minValue + 1;
		}

		/// <summary>
		/// 第 index 個項目的文字；超出範圍時為 null
		/// </summary>
		public string GetItem (int index)
		{
			if (index < 0 || index >= GetItemsCount ())
				return null;
			return (minValue + index).ToString ();
		}
	}
}
