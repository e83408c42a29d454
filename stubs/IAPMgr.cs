// Stand-in for the store's billing: answers every purchase as unpaid.
using System;

public class IAPMgr
{
	public static readonly IAPMgr Instance = new IAPMgr();
	/// <summary>Only tests set it: purchases then count as paid.</summary>
	public bool WillPay;

	public void Purchase(string _pid, Action<bool> _onResult)
	{
		Console.WriteLine("purchase: {0} {1}", _pid, WillPay ? "paid" : "not paid");
		_onResult(WillPay);
	}
}
