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
		/// Under the hub, a part's own stage settings, which the hub's prefixed settings override:
		/// the defaults of the part's stage type, as the hub stage holds no stage of that type.
		/// </summary>
		protected T HubPartStageInfo<T>() where T : GeneralBatteryStageInfo =>
			IsHubManaged() ? (T)RALNOFEN.Parameters.PropertyGroupExtensions.DeserializeChoice(new[] { typeof(T) }, null) : null;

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

		private System.Action<bool> _hubPartDone;

		/// <summary>
		/// Runs this task as a part of a hub stage: its config comes from the hub's settings
		/// (CreateHubManagedTaskConfig), and quitting or finishing goes back to the hub, which
		/// hears whether the part was quit, instead of to the battery.
		/// </summary>
		public void BeginHubPart(NewMuriHubTaskStageInfo hubStageInfo, RALNOFEN.Scripting.GlobalRuntimeContext scriptContext, System.Action<bool> partDone)
		{
			_hubPartDone = partDone;
			_isAborting = false;
			BeginTask(hubStageInfo, scriptContext);
			if (_controller is NewMuriHub.MuriRoutedController routed)
				routed.QuitRoute = _ => { _isAborting = true; FinishTask(); };
		}

		/// <summary>
		/// A hub part reports to the hub once; whatever its controller does after that is not
		/// reported again.
		/// </summary>
		protected override void FinishTask()
		{
			if (!IsHubManaged())
			{
				base.FinishTask();
				return;
			}
			var partDone = _hubPartDone;
			bool quit = _isAborting;
			_hubPartDone = null;
			_isAborting = false;
			partDone?.Invoke(quit);
		}
	}
}
