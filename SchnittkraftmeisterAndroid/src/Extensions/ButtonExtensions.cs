/*
 * Gives buttons visual feedback for the pressed and disabled states by wrapping their current
 * drawable in a one-layer drawable that restyles itself on each state change. The Button overload
 * replaces the background and the ImageButton overload replaces the image.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Schnittkraftmeister.Android.Extensions
{
	public static class ButtonExtensions
	{
		public static void EnablePressedState(this Button button)
		{
			button.SetBackgroundDrawable(new ButtonBackgroundDrawable(button.Background));
		}

		public static void EnablePressedState(this ImageButton button)
		{
			button.SetImageDrawable(new ButtonBackgroundDrawable(button.Drawable));
		}

		private class ButtonBackgroundDrawable : LayerDrawable
		{
			protected ColorFilter PressedFilter = new LightingColorFilter(global::Android.Graphics.Color.LightGray, 1);
			protected int DisabledAlpha = 128;

			public ButtonBackgroundDrawable(Drawable d) : base(new Drawable[] { d }) { }

			/// <summary>
			/// When enabled and pressed, the drawable gets the light gray lighting filter. In any
			/// other state the filter is cleared and alpha is 255 when enabled or DisabledAlpha
			/// (128) when disabled.
			/// </summary>
			protected override Boolean OnStateChange(Int32[] state)
			{
				Boolean enabled = false, pressed = false;
				foreach (Int32 s in state)
				{
					if (s == global::Android.Resource.Attribute.StateEnabled)
						enabled = true;

					else if (s == global::Android.Resource.Attribute.StatePressed)
						pressed = true;
				}

				// Mutate comes first so the filter and alpha change only this drawable, not state
				// shared with other drawables loaded from the same resource.
				Mutate();
				if (enabled && pressed)
					SetColorFilter(PressedFilter);

				else
				{
					SetColorFilter(null);
					SetAlpha(enabled ? 255 : DisabledAlpha);
				}

				InvalidateSelf();

				return base.OnStateChange(state);
			}

			/// <summary>
			/// Returning true makes the view pass its state changes here; without it OnStateChange
			/// is not called.
			/// </summary>
			public override Boolean IsStateful
			{
				get 
				{
					return true;
				}
			}
		}
	}
}
