using UnityEngine;
using UIConstants;

/// <summary>
/// The store page of the "UI" scene, built from code (a page for UIScene.Register): a coin and a gem panel, each a
/// scroll view with a grid of five pack buttons named as the store's product ids end ("coinpack1".."gempack5"). The
/// main menu and the not-enough-coins alert open the store on its panels.
/// </summary>
public static class StoreUI
{
	public static void Build(Transform root)
	{
		StorePage store = SceneKit.Make<StorePage>("StorePage", root);
		store.m_mainStripType = eMainStripTypes.MST_LARGE_CENTER;
		store.m_scrollViewCoin = Panel(store, "PanelCoin", "coinpack", out store.m_coingrid);
		store.m_scrollViewGems = Panel(store, "PanelGems", "gempack", out store.m_gemsgrid);
		store.m_panelCoin = store.m_scrollViewCoin.gameObject;
		store.m_panelGems = store.m_scrollViewGems.gameObject;
		SceneKit.Fill(store);

		MainMenuPage main = root.GetComponentInChildren<MainMenuPage>(true);
		EnoughCoinAlert coinAlert = root.GetComponentInChildren<EnoughCoinAlert>(true);
		main.m_coinpanel = coinAlert.m_coinpanel = store.m_panelCoin;
		main.m_panelGems = coinAlert.m_panelGems = store.m_panelGems;
	}

	// A scroll view holding a grid of five pack buttons, each with its price label; the buttons fill the page's fields.
	static UIScrollView Panel(StorePage store, string name, string pack, out GameObject grid)
	{
		UIScrollView panel = SceneKit.Make(name, store.transform, typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIScrollView>();
		grid = SceneKit.Make(name + "Grid", panel.transform, typeof(UIGrid));
		string field = pack == "coinpack" ? "m_coinPack" : "m_gemsPack";
		for (int i = 1; i <= 5; i++)
		{
			GameObject button = SceneKit.Make(pack + i, grid.transform);
			typeof(StorePage).GetField(field + i + "Btn").SetValue(store, button);
			typeof(StorePage).GetField(field + i + "Price").SetValue(store, SceneKit.Make<UILabel>("Price", button.transform));
		}
		return panel;
	}
}
