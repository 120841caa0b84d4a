/*
 * Draws a jittering lightning line with a LineRenderer between two local points. Reset lays
 * numSegments+1 evenly spaced base points into originalPositions, and Update adds random x and z
 * offsets to the inner points each frame, largest at the middle. The Zap and Infuse coroutines
 * reshape the base points toward a target's z distance over one second while tinting the material
 * from a gradient. Reset stops running effects and restores scale, rotation, color and base
 * points.
 */
using UnityEngine;

public class LightningRemake : MonoBehaviour
{

	[SerializeField] private Transform lightningEnd;
	[SerializeField] private Transform lightningStart;
	[SerializeField] protected Gradient zapColorAnim;
	[SerializeField] protected Gradient absorbColorAnim;

	private Transform target;

	protected Vector3[] positions;
	protected Vector3[] originalPositions;
	protected LineRenderer lineRenderer;


	private Color originalColor;
	private Quaternion originalRotation;

	//How many line curves, lessen for better performance
	[SerializeField] protected int numSegments = 25;
	//Rate of change of the electricitys curve lines, lessen for smoother line
	private float electricityStrenght = 0.4f;

	protected const float ANIMATION_TIME = 1f;

	void Start()
	{
		// The arrays hold numSegments+1 points, because segments are the gaps between points.
		positions = new Vector3[numSegments + 1];

		lineRenderer = GetComponent<LineRenderer>();

		originalColor = lineRenderer.material.GetColor("_TintColor");
		originalRotation = transform.localRotation;

		// Reset has to come after lineRenderer is assigned, since it returns early while
		// lineRenderer is missing.
		Reset();

		lineRenderer.positionCount = numSegments + 1;
		lineRenderer.SetPositions(positions);
	}

	public void Reset()
	{
		if (!lineRenderer) return;

		StopAllCoroutines();

		target = null;
		transform.localScale = Vector3.one;
		transform.localRotation = originalRotation;
		lineRenderer.material.SetColor("_TintColor", originalColor);

		//Initial placement of segment points
		for (int i = 0; i <= numSegments; i++)
		{
			// Point i sits at fraction i/numSegments from start to end, minus the transform's
			// local position. For example, with 25 segments, point 5 is at 0.2.
			positions[i] = Vector3.Lerp(lightningStart.localPosition, lightningEnd.localPosition, (float) i / (float) numSegments) - transform.localPosition;
		}

		// The clone gives Update a separate base copy, so jitter written into positions never
		// builds up over frames.
		originalPositions = (Vector3[]) positions.Clone();
	}

	void Update()
	{
		// Update never jitters points 0 and numSegments, so the ends stay where Reset or Infuse
		// put them.
		int halfIndex = numSegments / 2;

		for (int i = 1; i <= halfIndex; i++)
		{
			// The offset range grows linearly up to electricityStrenght at the middle. For
			// example, with 25 segments halfIndex is 12, so point 6 gets up to ±0.2.
			float strenght = ((float) i / (float) halfIndex) * electricityStrenght;
			Vector3 pos = originalPositions[i] +
			              new Vector3(UnityEngine.Random.Range(-strenght, strenght), 0, UnityEngine.Random.Range(-strenght, strenght));
			positions[i] = pos;
		}

		for (int i = halfIndex + 1; i <= numSegments - 1; i++)
		{
			// Mirror of the first half: with 25 segments, point 24 gets 1/12 of the strength.
			float strenght = ((float) (numSegments - i) / (float) halfIndex) * electricityStrenght;
			Vector3 pos = originalPositions[i] +
			              new Vector3(UnityEngine.Random.Range(-strenght, strenght), 0, UnityEngine.Random.Range(-strenght, strenght));
			positions[i] = pos;
		}

		lineRenderer.SetPositions(positions);
	}

	/// <summary>
	/// The coroutine reads target.position every frame, so the target must exist for the whole
	/// second. Reset stops the coroutine and clears the target.
	/// </summary>
	public void InfuseWith(Transform target)
	{
		this.target = target;
		StartCoroutine(Infuse());
	}

	public void Zap(Transform target)
	{
		this.target = target;
		StartCoroutine(Zap());
	}

	private System.Collections.IEnumerator Zap()
	{
		//Timer for effect duration
		float timer = 0;

		while (timer < ANIMATION_TIME)
		{
			float ratio = (timer / ANIMATION_TIME);

			// The z distance is recomputed each frame, so a moving target is followed.
			float distance = Mathf.Abs(transform.position.z - target.position.z);
			int halfIndex = numSegments / 2;

			for (int i = 1; i <= halfIndex; i++)
			{
				float strenght = ((float) i / (float) halfIndex);
				// Sets each inner base x to minus the distance times the same triangular weight
				// Update uses, so the line bends. Update's jitter is then applied around these new
				// bases.
				originalPositions[i] = new Vector3(-distance * strenght, originalPositions[i].y, originalPositions[i].z);
			}

			for (int i = halfIndex + 1; i <= numSegments - 1; i++)
			{
				float strenght = ((float) (numSegments - i) / (float) halfIndex);
				originalPositions[i] = new Vector3(-distance * strenght, originalPositions[i].y, originalPositions[i].z);
			}

			lineRenderer.material.SetColor("_TintColor", zapColorAnim.Evaluate(ratio));

			//Duration update
			timer += Time.deltaTime;
			yield return null;
		}
	}

	private System.Collections.IEnumerator Infuse()
	{
		//Timer for effect duration
		float timer = 0;

		while (timer < ANIMATION_TIME)
		{
			float ratio = (timer / ANIMATION_TIME);
			float distance = Mathf.Abs(transform.position.z - target.position.z);

			// Shrinks the object from full size toward zero while spinning 720 degrees per second
			// about x. Because ratio stays below 1 inside the loop, the scale never reaches zero.
			transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, ratio);
			transform.Rotate(new Vector3(720f * Time.deltaTime, 0, 0));

			for (int i = 0; i <= numSegments; i++)
			{
				// Every base x becomes -distance divided by the current scale, so the line still
				// reaches the target as the object shrinks. For example, at scale 0.5 with
				// distance 3, x is -6.
				originalPositions[i] = new Vector3(-distance * (1f / transform.localScale.x), originalPositions[i].y, originalPositions[i].z);
			}

			// Update skips the end points, so they are copied here directly.
			positions[0] = originalPositions[0];
			positions[numSegments] = originalPositions[numSegments];

			lineRenderer.material.SetColor("_TintColor", absorbColorAnim.Evaluate(ratio));

			//Duration update
			timer += Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Rotates point about pivot by the given Euler angles in degrees.
	/// </summary>
	private Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
	{
		Vector3 dir = point - pivot; // get point direction relative to pivot
		dir = Quaternion.Euler(angles) * dir; // rotate it
		point = dir + pivot; // calculate rotated point
		return point; // return it
	}
}
