using UIConstants;

/// <summary>
/// Pages a scene can ask the menu to open on, stored in PlayerPrefs "StartWithPage"; each value is
/// the number of that page in UIPageBase.eMenuStates.
/// </summary>
public enum BGPage
{
	kSettingsPage = (int)UIPageBase.eMenuStates.MS_OPTIONS,
	kUpgradePage = (int)UIPageBase.eMenuStates.MS_UPGRADE_PAGE,
	kBoostPage = (int)UIPageBase.eMenuStates.MS_STORE_PAGE,
}
