/*
 * Scene references for one response option: its container and the button whose label the response
 * view fills in.
 */
using UnityEngine;
using NewMuri;
using UnityEngine.Serialization;
namespace NewVelveTor
{
	public class VelveTorResponseItemViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
	{
		public Transform containter;
		
		public MuriButton button;
	}
}
