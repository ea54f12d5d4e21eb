namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Ids of the properties reported in property change notifications.
	/// </summary>
	public enum PropertyIds
	{
		/// <summary>
		/// The AllowMultipleInstances property.
		/// </summary>
		AllowMultipleInstances,
		/// <summary>
		/// The AllowTearaway property.
		/// </summary>
		AllowTearaway,
		/// <summary>
		/// The AlwaysShowFullMenus property.
		/// </summary>
		AlwaysShowFullMenus,
		/// <summary>
		/// The Appearance property.
		/// </summary>
		Appearance,
		/// <summary>
		/// The Appearances property.
		/// </summary>
		Appearances,
		/// <summary>
		/// The Category property.
		/// </summary>
		Category,
		/// <summary>
		/// The CharacterCasing property.
		/// </summary>
		CharacterCasing,
		/// <summary>
		/// The CustomizerCaption property.
		/// </summary>
		CustomizerCaption,
		/// <summary>
		/// The CustomizerDescription property.
		/// </summary>
		CustomizerDescription,
		/// <summary>
		/// The DisplayArrangeIconsCommand property.
		/// </summary>
		DisplayArrangeIconsCommand,
		/// <summary>
		/// The DisplayCascadeCommand property.
		/// </summary>
		DisplayCascadeCommand,
		/// <summary>
		/// The DisplayCheckmark property.
		/// </summary>
		DisplayCheckmark,
		/// <summary>
		/// The DisplayCloseWindowsCommand property.
		/// </summary>
		DisplayCloseWindowsCommand,
		/// <summary>
		/// The DisplayMinimizeCommand property.
		/// </summary>
		DisplayMinimizeCommand,
		/// <summary>
		/// The DisplayTileHorizontalCommand property.
		/// </summary>
		DisplayTileHorizontalCommand,
		/// <summary>
		/// The DisplayTileVerticalCommand property.
		/// </summary>
		DisplayTileVerticalCommand,
		/// <summary>
		/// The DockAreaAppearance property.
		/// </summary>
		DockAreaAppearance,
		/// <summary>
		/// The DockAreaVerticalAppearance property.
		/// </summary>
		DockAreaVerticalAppearance,
		/// <summary>
		/// The DockWithinContainer property.
		/// </summary>
		DockWithinContainer,
		/// <summary>
		/// The DockedColumn property.
		/// </summary>
		DockedColumn,
		/// <summary>
		/// The DockedPosition property.
		/// </summary>
		DockedPosition,
		/// <summary>
		/// The DockedRow property.
		/// </summary>
		DockedRow,
		/// <summary>
		/// The DropDownArrowStyle property.
		/// </summary>
		DropDownArrowStyle,
		/// <summary>
		/// The EditAppearance property.
		/// </summary>
		EditAppearance,
		/// <summary>
		/// The Enabled property.
		/// </summary>
		Enabled,
		/// <summary>
		/// The FloatingLocation property.
		/// </summary>
		FloatingLocation,
		/// <summary>
		/// The FloatingSize property.
		/// </summary>
		FloatingSize,
		/// <summary>
		/// The FloatingToolbarFadeDelay property.
		/// </summary>
		FloatingToolbarFadeDelay,
		/// <summary>
		/// The GrabHandleStyle property.
		/// </summary>
		GrabHandleStyle,
		/// <summary>
		/// The ImageListLarge property.
		/// </summary>
		ImageListLarge,
		/// <summary>
		/// The ImageListSmall property.
		/// </summary>
		ImageListSmall,
		/// <summary>
		/// The ImageSizeLarge property.
		/// </summary>
		ImageSizeLarge,
		/// <summary>
		/// The ImageSizeSmall property.
		/// </summary>
		ImageSizeSmall,
		/// <summary>
		/// The ImageTransparentColor property.
		/// </summary>
		ImageTransparentColor,
		/// <summary>
		/// The InstanceProps property.
		/// </summary>
		InstanceProps,
		/// <summary>
		/// The IsMainMenuBar property.
		/// </summary>
		IsMainMenuBar,
		/// <summary>
		/// The Key property.
		/// </summary>
		Key,
		/// <summary>
		/// The ListToolItem property.
		/// </summary>
		ListToolItem,
		/// <summary>
		/// The ListToolItems property.
		/// </summary>
		ListToolItems,
		/// <summary>
		/// The LockToolbars property.
		/// </summary>
		LockToolbars,
		/// <summary>
		/// The Locked property.
		/// </summary>
		Locked,
		/// <summary>
		/// The MaxItemsToDisplay property.
		/// </summary>
		MaxItemsToDisplay,
		/// <summary>
		/// The MaxLength property.
		/// </summary>
		MaxLength,
		/// <summary>
		/// The MdiMergeable property.
		/// </summary>
		MdiMergeable,
		/// <summary>
		/// The MenuAnimationStyle property.
		/// </summary>
		MenuAnimationStyle,
		/// <summary>
		/// The MenuSettings property.
		/// </summary>
		MenuSettings,
		/// <summary>
		/// The MergeOrder property.
		/// </summary>
		MergeOrder,
		/// <summary>
		/// The MergeType property.
		/// </summary>
		MergeType,
		/// <summary>
		/// The MergedTools property.
		/// </summary>
		MergedTools,
		/// <summary>
		/// The MoreItemsText property.
		/// </summary>
		MoreItemsText,
		/// <summary>
		/// The OptionSets property.
		/// </summary>
		OptionSets,
		/// <summary>
		/// The PasswordChar property.
		/// </summary>
		PasswordChar,
		/// <summary>
		/// The PopupAppearance property.
		/// </summary>
		PopupAppearance,
		/// <summary>
		/// The PopupStyle property.
		/// </summary>
		PopupStyle,
		/// <summary>
		/// The Priority property.
		/// </summary>
		Priority,
		/// <summary>
		/// The ReplaceableColor property.
		/// </summary>
		ReplaceableColor,
		/// <summary>
		/// The SelectedColor property.
		/// </summary>
		SelectedColor,
		/// <summary>
		/// The SelectedText property.
		/// </summary>
		SelectedText,
		/// <summary>
		/// The SelectionLength property.
		/// </summary>
		SelectionLength,
		/// <summary>
		/// The SelectionStart property.
		/// </summary>
		SelectionStart,
		/// <summary>
		/// The SharedProps property.
		/// </summary>
		SharedProps,
		/// <summary>
		/// The Shortcut property.
		/// </summary>
		Shortcut,
		/// <summary>
		/// The ShowFontNamesInFont property.
		/// </summary>
		ShowFontNamesInFont,
		/// <summary>
		/// The ShowFullMenusDelay property.
		/// </summary>
		ShowFullMenusDelay,
		/// <summary>
		/// The ShowInCustomizer property.
		/// </summary>
		ShowInCustomizer,
		/// <summary>
		/// The ShowInToolbarList property.
		/// </summary>
		ShowInToolbarList,
		/// <summary>
		/// The ShowMenuShadows property.
		/// </summary>
		ShowMenuShadows,
		/// <summary>
		/// The ShowQuickCustomizeButton property.
		/// </summary>
		ShowQuickCustomizeButton,
		/// <summary>
		/// The ShowShortcutsInToolTips property.
		/// </summary>
		ShowShortcutsInToolTips,
		/// <summary>
		/// The ShowToolTips property.
		/// </summary>
		ShowToolTips,
		/// <summary>
		/// The Spring property.
		/// </summary>
		Spring,
		/// <summary>
		/// The Style property.
		/// </summary>
		Style,
		/// <summary>
		/// The Text property.
		/// </summary>
		Text,
		/// <summary>
		/// The Tool property.
		/// </summary>
		Tool,
		/// <summary>
		/// The ToolTipText property.
		/// </summary>
		ToolTipText,
		/// <summary>
		/// The ToolbarSettings property.
		/// </summary>
		ToolbarSettings,
		/// <summary>
		/// The Toolbars property.
		/// </summary>
		Toolbars,
		/// <summary>
		/// The Tools property.
		/// </summary>
		Tools,
		/// <summary>
		/// The UseLargeImagesOnMenu property.
		/// </summary>
		UseLargeImagesOnMenu,
		/// <summary>
		/// The UseLargeImagesOnToolbar property.
		/// </summary>
		UseLargeImagesOnToolbar,
		/// <summary>
		/// The Value property.
		/// </summary>
		Value,
		/// <summary>
		/// The VerticalDisplayStyle property.
		/// </summary>
		VerticalDisplayStyle,
		/// <summary>
		/// The Visible property.
		/// </summary>
		Visible,
		/// <summary>
		/// The Caption property.
		/// </summary>
		Caption,
		/// <summary>
		/// The DisplayStyle property.
		/// </summary>
		DisplayStyle,
		/// <summary>
		/// The Width property.
		/// </summary>
		Width,
		/// <summary>
		/// The MinWidth property.
		/// </summary>
		MinWidth,
		/// <summary>
		/// The MaxWidth property.
		/// </summary>
		MaxWidth,
		/// <summary>
		/// The IsFirstInGroup property.
		/// </summary>
		IsFirstInGroup,
		/// <summary>
		/// The RecentlyUsed property.
		/// </summary>
		RecentlyUsed,
		/// <summary>
		/// The Checked property.
		/// </summary>
		Checked,
		/// <summary>
		/// The OptionSetKey property.
		/// </summary>
		OptionSetKey,
		/// <summary>
		/// The AllowAllUp property.
		/// </summary>
		AllowAllUp,
		/// <summary>
		/// The AllowCustomize property.
		/// </summary>
		AllowCustomize,
		/// <summary>
		/// The AllowDockTop property.
		/// </summary>
		AllowDockTop,
		/// <summary>
		/// The AllowDockBottom property.
		/// </summary>
		AllowDockBottom,
		/// <summary>
		/// The AllowDockLeft property.
		/// </summary>
		AllowDockLeft,
		/// <summary>
		/// The AllowDockRight property.
		/// </summary>
		AllowDockRight,
		/// <summary>
		/// The AllowFloating property.
		/// </summary>
		AllowFloating,
		/// <summary>
		/// The AllowHiding property.
		/// </summary>
		AllowHiding,
		/// <summary>
		/// The FillEntireRow property.
		/// </summary>
		FillEntireRow,
		/// <summary>
		/// The ToolDisplayStyle property.
		/// </summary>
		ToolDisplayStyle,
		/// <summary>
		/// The BorderStyleDocked property.
		/// </summary>
		BorderStyleDocked,
		/// <summary>
		/// The PaddingTop property.
		/// </summary>
		PaddingTop,
		/// <summary>
		/// The PaddingBottom property.
		/// </summary>
		PaddingBottom,
		/// <summary>
		/// The PaddingLeft property.
		/// </summary>
		PaddingLeft,
		/// <summary>
		/// The PaddingRight property.
		/// </summary>
		PaddingRight,
		/// <summary>
		/// The ToolSpacing property.
		/// </summary>
		ToolSpacing,
	}
}
