using ForagingTask;
using RALNOFEN.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GamifiedForagingTask
{
    /// <summary>
    /// One candidate of a foraging trial: a bent line running out from the safe zone. Coming onto
    /// it plays its word (with its own noise); leaving stops it. Its value is the candidate's index,
    /// and its clue is the word written at its far end. Tapping it sends the player to its middle.
    /// </summary>
    public class ForagingLine : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private LineRenderer lineRenderer;
        [SerializeField] private RALNOFENClipPlayer stimulusPlayer;
        [SerializeField] private RALNOFENClipPlayer noisePlayer;
        [SerializeField] private TextMeshPro clue;
        /// <summary>
        /// World units from the safe zone's edge to the line's end.
        /// </summary>
        [SerializeField] private float length = 3f;

        private IBGCStream stimulus;
        private IBGCStream noise;
        private ForagingFilter filterStimuli;
        private ForagingFilter filterNoise;
        private int value;
        private bool useClues;
        private Vector3[] points = new Vector3[0];
        private ForagingPlayer player;
        private float playStart = -1f;
        private float playDuration;

        public bool IsPlaying => stimulusPlayer.IsPlaying;

        public void Init(float lineSize, IBGCStream stimulus, IBGCStream noise, ForagingFilter filterStimuli, ForagingFilter filterNoise, int value, bool useClues)
        {
            this.stimulus = stimulus;
            this.noise = noise;
            this.filterStimuli = filterStimuli;
            this.filterNoise = filterNoise;
            this.value = value;
            this.useClues = useClues;
            name = "ForagingLine" + value;
            lineRenderer.startWidth = lineRenderer.endWidth = lineSize;
            clue.gameObject.SetActive(false);
            player = FindObjectOfType<ForagingPlayer>();
        }

        /// <summary>
        /// Lays the line out from the safe zone's edge at the angle (degrees), in segments whose
        /// headings each turn at random within the randomness (degrees, the whole range).
        /// </summary>
        public void DrawLine(float angle, float randomness, float safeZone, int segments)
        {
            segments = Mathf.Max(1, segments);
            points = new Vector3[segments + 1];
            points[0] = Direction(angle) * safeZone;
            for (int i = 1; i <= segments; i++)
            {
                float heading = angle + Random.Range(-randomness / 2f, randomness / 2f);
                points[i] = points[i - 1] + Direction(heading) * (length / segments);
            }
            lineRenderer.positionCount = points.Length;
            lineRenderer.SetPositions(points);
            clue.transform.position = points[segments];
        }

        private static Vector3 Direction(float degrees)
        {
            float radians = degrees * Mathf.Deg2Rad;
            return new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0f);
        }

        public void SetClue(string word)
        {
            clue.text = word;
        }

        public void ShowClue()
        {
            if (useClues) clue.gameObject.SetActive(true);
        }

        public int GetValue() => value;

        /// <summary>
        /// Whether the player touches the line.
        /// </summary>
        public bool CheckCollision()
        {
            return player != null && Nearest(player.transform.position, out _) <= player.Radius;
        }

        public void Play()
        {
            stimulus.Reset();
            stimulusPlayer.PlayStream(stimulus);
            if (noise != null)
            {
                noise.Reset();
                noisePlayer.PlayStream(noise);
            }
            playStart = Time.time;
            playDuration = (float)stimulus.Duration();
            ApplyFilters();
        }

        public void Stop()
        {
            stimulusPlayer.Stop();
            noisePlayer.Stop();
            playStart = -1f;
        }

        /// <summary>
        /// Whether the word has played to its end since the player came onto the line (a word cut
        /// short by leaving chooses nothing).
        /// </summary>
        public bool ValidateSegment()
        {
            return playStart >= 0f && Time.time - playStart >= playDuration - 0.05f;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (player != null) player.MoveTo(PointAt(0.5f));
        }

        private void Update()
        {
            if (IsPlaying) ApplyFilters();
        }

        /// <summary>
        /// The word's and the noise's volumes at the player's place along the line.
        /// </summary>
        private void ApplyFilters()
        {
            if (player == null) return;
            Nearest(player.transform.position, out float progress);
            SetVolume(stimulusPlayer, filterStimuli, progress);
            SetVolume(noisePlayer, filterNoise, progress);
        }

        private static void SetVolume(RALNOFENClipPlayer clipPlayer, ForagingFilter filter, float progress)
        {
            var source = clipPlayer.GetComponent<AudioSource>();
            if (source != null) source.volume = filter == null ? 1f : filter.GetVolume(progress);
        }

        /// <summary>
        /// The point at that fraction (0..1) of the line's length.
        /// </summary>
        private Vector3 PointAt(float fraction)
        {
            float remaining = fraction * TotalLength();
            for (int i = 1; i < points.Length; i++)
            {
                float segment = Vector3.Distance(points[i - 1], points[i]);
                if (remaining <= segment) return Vector3.Lerp(points[i - 1], points[i], segment <= 0f ? 0f : remaining / segment);
                remaining -= segment;
            }
            return points.Length > 0 ? points[points.Length - 1] : transform.position;
        }

        private float TotalLength()
        {
            float total = 0f;
            for (int i = 1; i < points.Length; i++) total += Vector3.Distance(points[i - 1], points[i]);
            return total;
        }

        /// <summary>
        /// The distance from the position (in the line's plane) to the line, and how far along the
        /// line (0..1) its nearest point lies.
        /// </summary>
        private float Nearest(Vector3 position, out float progress)
        {
            position.z = 0f;
            float best = float.MaxValue, along = 0f, bestAlong = 0f;
            for (int i = 1; i < points.Length; i++)
            {
                Vector3 a = points[i - 1], b = points[i];
                Vector3 ab = b - a;
                float segment = ab.magnitude;
                float t = segment <= 0f ? 0f : Mathf.Clamp01(Vector3.Dot(position - a, ab) / (segment * segment));
                float distance = Vector3.Distance(position, a + ab * t);
                if (distance < best)
                {
                    best = distance;
                    bestAlong = along + t * segment;
                }
                along += segment;
            }
            progress = along <= 0f ? 0f : bestAlong / along;
            return best;
        }
    }
}
