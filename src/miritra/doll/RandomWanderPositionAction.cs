/*
 * Picks a new random wander direction about once per second and stores it in the tree's
 * aiWanderDirection. It always reports Success.
 */
using UnityEngine;

namespace miritra.doll
{
	public class RandomWanderPositionAction : IAction
	{
		float _deltaTime;

		/// <summary>
		/// Constructor.
		/// </summary>
		public RandomWanderPositionAction() : base()
		{
		}

		/// <summary>
		/// Raises the awake event.
		/// </summary>
		/// <param name="tree">Tree.</param>
		public override void OnAwake(BehaviourTree tree)
		{
			base.OnAwake(tree);

			_deltaTime = 0f;
			randomDestion();
		}

		public override ActionStatus OnUpdate()
		{
			// The timer isn't advanced on the frame a pick happens, so the interval is a little
			// over one second.
			if(_deltaTime >= 1f)
			{
				_deltaTime = 0f;
				randomDestion();
			}
			else
			{
				_deltaTime += Time.deltaTime;
			}

			return ActionStatus.Success;
		}

		protected void randomDestion()
		{
			float rx = 0;
			// Within one unit of an edge, that axis points only inward; near mapMinX, for example,
			// rx is drawn from 0 to 1. The vector isn't normalised here.
			if(_tree.gameObject.transform.position.x <= Global.mapMinX + 1)
			{
				rx = Random.Range(0f, 1f);
			}
			else if(_tree.gameObject.transform.position.x >= Global.mapMaxX - 1)
			{
				rx = Random.Range(-1f, 0f);
			}
			else
			{
				rx = Random.Range(-1f, 1f);
			}

			float ry = 0;
			if(_tree.gameObject.transform.position.y <= Global.mapMinY + 1)
			{
				ry = Random.Range(0f, 1f);
			}
			else if(_tree.gameObject.transform.position.y >= Global.mapMaxY - 1)
			{
				ry = Random.Range(-1f, 0f);
			}
			else
			{
				ry= Random.Range(-1f, 1f);
			}

			_tree.aiWanderDirection = new Vector3(rx, ry, 0);
		}
	}
}
