using UnityEngine;

namespace miritra.doll
{
	/// <summary>
	/// Wander point controller.
	/// </summary>
	public class WanderAction : IAction
	{
		Enemy _enemy;

		/// <summary>
		/// Constructor.
		/// </summary>
		public WanderAction() : base()
		{
		}

		/// <summary>
		/// Raises the awake event.
		/// </summary>
		/// <param name="tree">Tree.</param>
		public override void OnAwake(BehaviourTree tree)
		{
			base.OnAwake(tree);
			_enemy = _player.GetComponent<Enemy>();
		}

		public override ActionStatus OnUpdate()
		{
			// Nothing else stops the wandering, so as the last composite it moves the character
			// whenever the dart is not out.
			if(_enemy.IsShooting)
			{
				return ActionStatus.Failure;
			}

			Vector3 direction = _tree.aiWanderDirection.magnitude > 1 ? _tree.aiWanderDirection.normalized : _tree.aiWanderDirection;
			_enemy.moveEvenHandler(direction, Util.angle2D(direction));

			return ActionStatus.Success;
		}
	}
}
