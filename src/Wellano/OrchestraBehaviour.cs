/*
 * Unity component that holds scene references for the system and urgent UI layers and drives the
 * Orchestra domain. Awake requests the boot state, Start requests the run state, and Update
 * forwards to the UUpdate use case.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Wellano.Mies;

namespace Wellano
{
	public class OrchestraBehaviour : SemiSingletonBehaviour<OrchestraBehaviour, Orchestra>
	{
		[Header("Conductor")]
		public Image imageSplash;

		[Header("System")]
		public Camera cameraScreen;
		public RectTransform rectTransformSystemRoot;
		public Canvas canvasSystemRoot;
		public CanvasScaler canvasScalerSystemRoot;
		public TouchBlocker touchBlocker;
		public Curtain curtain;
		public WaitingFor waitingFor;

		[Header("Urgent")]
		public Transform transformUrgent;
		public TouchBlocker touchBlockerUrgent;

		protected override void AwakeSemiSingleton()
		{
			// RequestNextState throws if a state is already pending, so the boot request must be
			// applied before Start requests the run state.
			domain.RequestNextState<OrchestraStateBoot>();
		}

		protected override IEnumerator WarmUpSemiSingleton()
		{
			yield break;
		}

		protected override void StartSemiSingleton()
		{
			domain.RequestNextState<OrchestraStateRun>();
		}

		protected override void OnDestroySemiSingleton()
		{

		}

		protected void Update()
		{
			// Checking first lets frames run before UUpdate is registered, since Get throws for a
			// missing use case.
			if (domain.Has<UUpdate>())
			{
				domain.Get<UUpdate>().Update();
			}
		}
	}
}
