namespace AnimationOrTween
{
	/// <summary>
	/// Direction in which the tween should play.
	/// </summary>

	public enum Direction : int
	{
		/// <summary>
		/// The direction a tween plays in; Toggle reverses its current direction.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Behavior when OnEnable or OnDisable actions happen.
	/// </summary>

	public enum EnableCondition : int
	{
		/// <summary>
		/// Don't do anything.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Enable the object, then play the tween.
		/// </summary>

		EnableThenPlay = 1,
	}

	/// <summary>
	/// Behavior when the action is over.
	/// </summary>

	public enum DisableCondition : int
	{
		/// <summary>
		/// Disable the object after we play in reverse.
		/// </summary>

		DisableAfterReverse = -1,

		/// <summary>
		/// Don't do anything.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the tweener's game object after playing the tween forward.
		/// </summary>

		DisableAfterForward = 1,
	}

	/// <summary>
	/// The input event that starts the tween. The True and False variants react to only one state
	/// of that event.
	/// </summary>
	public enum Trigger
	{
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
