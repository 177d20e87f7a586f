namespace RenriLor
{
	/// <summary>
	/// SSType
	/// </summary>
	public enum SSType
	{
		/// <summary>fi5110EOX</summary>
		fi5110EOX,
		/// <summary>S510</summary>
		S510,
		/// <summary>S300</summary>
		S300,
		/// <summary>S1500</summary>
		S1500,
		/// <summary>S1300</summary>
		S1300,
		/// <summary>S1100</summary>
		S1100,
		/// <summary>S1500i</summary>
		S1500i,
		/// <summary>S1300i</summary>
		S1300i,
		/// <summary>SV600</summary>
		SV600,
		/// <summary>iX500</summary>
		iX500,
		/// <summary>iX100</summary>
		iX100,
		/// <summary>S1100i</summary>
		S1100i,
		/// <summary>iX500EE</summary>
		iX500EE,
		/// <summary>ScanSnapMax</summary>
		ScanSnapMax,
		/// <summary>Unkown</summary>
		Unkown
	}
}
