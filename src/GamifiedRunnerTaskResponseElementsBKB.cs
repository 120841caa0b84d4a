/*
 * Shows response feedback for a runner obstacle with up to four directions: left, right, up and
 * down. Particles play while the component is enabled, and SetResponses reveals and labels one
 * text per response. Feedback tints the active particles and response circles blue on success, red
 * on failure and green after a position reset. InvokeCallback maps the player's direction to an
 * index from 0 to 3 and passes it to the callback.
 */
using _Tasks._EFMat.Shared.Response.RuntimeResponseElements;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class GamifiedRunnerTaskResponseElementsBKB : GamifiedRunnerTask.GamifiedRunnerTaskResponseElements, TaskPattern.ITaskViewElements
{
	[SerializeField, Tooltip("Left/Right/Up/Down particle effects. (Order doesn't matter.)")]
	private ParticleSystem[] _particles;

	[SerializeField, Tooltip("Left/Right/Up/Down texts.")]
	private Text[] _responses;

	[SerializeField, Tooltip("Left/Right/Up/Down texts.")]
	private Image[] _responseCircles;

	/// <summary>
	/// Only particles whose own object is active are started here and stopped in OnDisable; null
	/// entries are skipped.
	/// </summary>
	private void OnEnable()
	{
		foreach (var particle in _particles)
		{
			if (particle != null && particle.gameObject.activeSelf)
			{
				particle.Play();
			}
		}
	}

	private void OnDisable()
	{
		foreach (var particle in _particles)
		{
			if (particle != null && particle.gameObject.activeSelf)
			{
				particle.Stop();
			}
		}
	}

	public override void SuccessFeedbackVisual(bool success)
	{
		// Does nothing while the object is inactive, so no colors change.
		if (!gameObject.activeSelf) return;
		if (success)
		{
			ChangeColor(Color.blue);
		}
		else
		{
			ChangeColor(Color.red);
		}
	}

	/// <summary>
	/// Response i fills _responses[i], so that array needs at least as many entries as there are
	/// responses. More than four only logs an error.
	/// </summary>
	public void SetResponses(string[] responses)
	{
		if (responses.Length > 4)
		{
			Debug.LogError("Too many response possibilities for bkb gamified.");
		}
		for (int i = 0; i < responses.Length; i++)
		{
			// Activating the text's grandparent object is what makes that response visible.
			_responses[i].transform.parent.parent.gameObject.SetActive(true);
			_responses[i].text = responses[i];
		}
	}

	public override void ResetPosition()
	{
		base.ResetPosition();
		ChangeColor(Color.green);
	}

	private void ChangeColor(Color color)
	{
		foreach (var particle in _particles)
		{
			if (particle != null && particle.gameObject.activeSelf)
			{
				var main = particle.main;
				main.startColor = color;
			}
		}
		foreach (var circle in _responseCircles)
		{
			if (circle != null && circle.isActiveAndEnabled)
			{
				circle.color = color;
			}
		}
	}

	protected override void InvokeCallback()
	{
		// Stays -1 when the direction is none of the four. For example, Down gives 3 and Left
		// gives 0.
		int arrowInd = -1;
		switch (player.GetDirection()) {
			case DirectionTaskDataset.Input.StimulusDirection.Left:
				arrowInd = 0;
				break;
			case DirectionTaskDataset.Input.StimulusDirection.Right:
				arrowInd = 1;
				break;
			case DirectionTaskDataset.Input.StimulusDirection.Up:
				arrowInd = 2;
				break;
			case DirectionTaskDataset.Input.StimulusDirection.Down:
				arrowInd = 3;
				break;
		}
		callback?.Invoke(arrowInd);
	}
}
