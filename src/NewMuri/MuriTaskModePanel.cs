using JALVOTIA.Core;
using JALVOTIA.Core.Services;
using NewMuri.SuperDots;
using UnityEngine;
using JALVOTIA.Core.Services.Api;
using MoreMountains.Feedbacks;
using Stimuli;
using TaskUI;
using TMPro;
using UnityEngine.UI;
using TaskPattern;


namespace NewMuri
{
	public class MuriTaskModePanel : CoreTaskModePanel
	{
		protected bool IsHubManaged() => baseStageInfo is NewMuriHubTaskStageInfo;
		protected virtual ICoreTaskConfig CreateHubManagedTaskConfig() => null;

		/// <summary>
		/// True only when the controller is a MuriRoutedController that reports it is routed; only
		/// then is the quit handed to it.
		/// </summary>
		private bool RouteQuit()
		{
			var routedController = _controller as NewMuriHub.MuriRoutedController;
			if (routedController == null) return false;
			bool isRouted = routedController.IsRouted();
			if (isRouted)
				routedController.HandleQuit();
			return isRouted;
		}

		protected override void OnConfirmedQuit()
		{
			// A routed quit skips the base quit handling.
			if (RouteQuit()) return;
			base.OnConfirmedQuit();
		}
	}
}
