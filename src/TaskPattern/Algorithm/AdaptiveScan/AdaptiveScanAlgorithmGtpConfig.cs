/*
 * Algorithm config with a read-only guess rate, set once through the constructor and defaulting to
 * 0.5.
 */
using CoreSequence;
using UnityEngine;
using TaskPattern.GTP;
using TaskPattern.GTP_v2;

namespace TaskPattern.Algorithm.AdaptiveScan {
	public class AdaptiveScanAlgorithmGtpConfig: ITaskAlgorithmConfig {
		
		public double GuessRate { get; }

		public AdaptiveScanAlgorithmGtpConfig(double guessRate = 0.5) {
			GuessRate = guessRate;
		}
	}
}
