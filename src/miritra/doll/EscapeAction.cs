/*
 * Makes a hit enemy flee along the sum of the push vectors recorded by attackers that are still in
 * sight, with a 40% chance on each check. A timer sets how often it checks and how long an escape
 * lasts.
 */
using System.Collections.Generic;
using UnityEngine;


namespace miritra.doll
{
	public class EscapeAction : IAction
	{
		Enemy _enemy;

		float _deltaTime;

		bool _isEscape;

		/// <summary>
		/// Constructor.
		/// </summary>
		public EscapeAction()
			: base()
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
			_deltaTime = 0f;
			_isEscape = false;
		}

		public override ActionStatus OnUpdate()
		{
			_deltaTime += Time.deltaTime;

			// While escaping, Success is held for one second, so the tree skips later nodes; after
			// that, speed-up ends and the timer restarts. When not escaping, it checks only every
			// half second.
			if(_isEscape)
			{
				if(_deltaTime <= 1f)
				{
					return ActionStatus.Success;
				}
				else
				{
					_enemy.speedup(false);
					_isEscape = false;
					_deltaTime = 0f;
				}
			}
			else
			{
				if(_deltaTime <= 0.5f)
				{
					return ActionStatus.Failure;
				}
				else
				{
					_deltaTime = 0f;
				}
			}

			if(_enemy.IsShooting || !_enemy.IsAttacked || _tree.colliderNum == 0)
			{
				return ActionStatus.Failure;
			}

			Dictionary<string, Vector3> attackDir = new Dictionary<string, Vector3>();

			for(int i = 0; i < _tree.colliderNum; i++)
			{
				GameObject player = _tree.colliders[i].gameObject.transform.parent.gameObject;
				if(_enemy.attackedDirections.ContainsKey(player.name))
				{
					attackDir.Add(player.name, _enemy.attackedDirections[player.name]);
				}
			}

			Vector3 avgDir = Vector3.zero;
			foreach(KeyValuePair<string, Vector3> dir in attackDir)
			{
				// Only vectors shorter than 4 units count. For example, vectors of length 1.2 and
				// 5 add just the first.
				if(dir.Value.magnitude < 4f)
				{
					avgDir += dir.Value;
				}
			}

			if(avgDir.magnitude > 0 && Random.value < 0.4f)
			{
				_enemy.moveEvenHandler(avgDir.magnitude > 1f ? avgDir.normalized : avgDir, Util.angle2D(avgDir));
				_enemy.speedup(true);
				_enemy.clearAttackedDirection();
				_isEscape = true;
				_deltaTime = 0f;
				return ActionStatus.Success;
			}

			return ActionStatus.Failure;
		}
	}
}
