/*
 * Tints a renderer's material through "_Color" and "_Weight" with two optional effects. Fade
 * interpolates from the colour found when it starts to a target over its duration, then keeps
 * writing the target. Blend holds a fixed colour for its duration, then clears itself and
 * reapplies the fade target if a fade exists. Update runs the fade first and the blend second, so
 * an active blend wins each frame.
 */
using System;
using UnityEngine;

public class RenderColorController : MonoBehaviour
{
	/// <summary>
	/// A startTime of 0 means not started yet; the first Update stamps it.
	/// </summary>
	private class ColorData
	{
		public Color color;

		public Color oriColor;

		public float duration;

		public float weight;

		public float startTime;
	}

	private RenderColorController.ColorData lerpColor;

	private RenderColorController.ColorData instantColor;

	public void Blend(Color color, float dur, float weight)
	{
		// A fresh object resets startTime, so each call restarts the effect.
		this.instantColor = new RenderColorController.ColorData();
		this.instantColor.color = color;
		this.instantColor.duration = dur;
		this.instantColor.weight = weight;
	}

	public void Fade(Color color, float dur, float weight)
	{
		// Replaces any running fade; oriColor is captured on its first update.
		this.lerpColor = new RenderColorController.ColorData();
		this.lerpColor.color = color;
		this.lerpColor.duration = dur;
		this.lerpColor.weight = weight;
	}

	private void Update()
	{
		// Without "_Color" nothing runs, and neither effect's timer starts.
		if (!base.GetComponent<Renderer>().material.HasProperty("_Color"))
		{
			return;
		}
		this.UpdateLerpColor();
		this.UpdateInstantColor();
	}

	private void UpdateInstantColor()
	{
		if (this.instantColor != null)
		{
			float time = Time.time;
			RenderColorController.ColorData colorData = this.instantColor;
			if (colorData.startTime.Equals(0f))
			{
				colorData.startTime = time;
			}
			// Example: duration 0.5 starting at time 10 holds until 10.5, then the blend is
			// dropped.
			if (colorData.startTime + colorData.duration > time)
			{
				base.GetComponent<Renderer>().material.color = colorData.color;
				base.GetComponent<Renderer>().material.SetFloat("_Weight", colorData.weight);
			}
			else
			{
				this.instantColor = null;
				if (this.lerpColor != null)
				{
					base.GetComponent<Renderer>().material.color = this.lerpColor.color;
					base.GetComponent<Renderer>().material.SetFloat("_Weight", this.lerpColor.weight);
				}
			}
		}
	}

	private void UpdateLerpColor()
	{
		if (this.lerpColor != null)
		{
			float time = Time.time;
			RenderColorController.ColorData colorData = this.lerpColor;
			if (colorData.startTime.Equals(0f))
			{
				colorData.startTime = time;
				colorData.oriColor = base.GetComponent<Renderer>().material.color;
			}
			if (colorData.startTime + colorData.duration > time)
			{
				// Example: start 2, duration 4, time 3 gives 0.25, a quarter of the way to the
				// target.
				base.GetComponent<Renderer>().material.color = Color.Lerp(colorData.oriColor, colorData.color, (Time.time - colorData.startTime) / colorData.duration);
				base.GetComponent<Renderer>().material.SetFloat("_Weight", colorData.weight);
			}
			else
			{
				// The fade is never cleared, so once it finishes it writes the target every frame.
				base.GetComponent<Renderer>().material.color = colorData.color;
				base.GetComponent<Renderer>().material.SetFloat("_Weight", colorData.weight);
			}
		}
	}
}
