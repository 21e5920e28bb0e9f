namespace AnimationOrTween
{
	// How the tween's activation should be triggered
	public enum Trigger
	{
		/// <summary>
		/// Unity stores enum fields as integers, so append new triggers at the end.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
