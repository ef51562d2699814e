// The game's popups through the UI toolkit stand-in: text shown, OK button runs the caller's callback once.
using System.Linq;
using UnityEngine;
using Xunit;

public class PopupTests
{
	[Fact]
	public void Normal_popup_shows_its_message_and_OK_runs_the_submit_callback()
	{
		GameHost.Start();
		int submitted = 0, closed = 0;
		GameObject popup = AlertManager.Instance.DisplayNormalPopup("Saved!", () => submitted++, () => closed++);
		Assert.NotNull(popup);
		Assert.Contains(popup.GetComponentsInChildren<UILabel>(true), l => l.text == "Saved!");

		GameHost.Button(popup, "_submitButton").SendMessage("OnClick");
		Assert.True(GameHost.RunUntil(() => submitted > 0, 60));
		EngineHost.RunFrame();
		Assert.Equal(1, submitted);
		Assert.Equal(0, closed);
		Assert.True(popup == null);
	}
}
