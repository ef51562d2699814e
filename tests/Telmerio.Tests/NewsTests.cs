// News (Mechabonica) from the Island's button: the "new" badges as existsNewInformation tells them, a tab's page sent to the web view.
using System.Linq;
using UnityEngine;
using Xunit;

public class NewsTests
{
	[Fact]
	public void Badges_tell_what_is_new_and_the_event_tab_opens_its_page()
	{
		using (StandInServer server = new StandInServer(GameHost.Data("MechabonicaService.existsNewInformation", "\"newinfo\":0", "\"newinfo\":1"))) {
			GameHost.ToIsland(server);
			string printed = GameHost.Printed(() => {
				GameHost.Tap("OnClickMechabonica", "Mechabonica");
				// the first page opens once the news are marked read
				Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<WebViewObject>().Any()));
				GameHost.Exec<ExecuteMechabonica>().PushButton_EVENT();
			});
			ExecuteMechabonica news = GameHost.Exec<ExecuteMechabonica>();
			Assert.True(GameHost.Field<UISprite>(news, "_newinfoSprite").gameObject.activeSelf);
			Assert.False(GameHost.Field<UISprite>(news, "_neweventSprite").gameObject.activeSelf);
			Assert.Contains("[WebView] LoadURL http://portal.example/sp/app/telmerio/news.html", printed);
			Assert.Contains("[WebView] LoadURL http://portal.example/sp/app/telmerio/event.html", printed);
		}
	}
}
