// The purchase path with the unpaid billing stand-in: the game records the purchase as finished and shows its error popup.
using System.Linq;
using Telmerio.Network.DataType;
using UnityEngine;
using Xunit;

public class BillingTests
{
	[Fact]
	public void Unpaid_purchase_is_recorded_finished_and_ends_in_the_error_popup()
	{
		GameHost.Start();
		UICamera.enableInput = false;
		bool platformDone = false, finished = false, cancelled = false;
		new PaymentManager().PurchaseItem(new products { id = 5, store_id = "gold_100", name = "Gold 100" },
			item => platformDone = true, vo => finished = true, () => cancelled = true);
		EngineHost.RunFrames(10);

		Assert.True(PaymentInterruptionData.Get().FinishedFlag);
		Assert.Equal("gold_100", PaymentInterruptionData.Get().PaymentProduct.store_id);
		Assert.True(UICamera.enableInput);
		Assert.Single(Object.FindObjectsOfType<PopupViewController>(), p => p.gameObject.activeInHierarchy);
		Assert.False(platformDone || finished || cancelled);
	}
}
