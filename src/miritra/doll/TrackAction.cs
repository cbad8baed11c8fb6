/*
 * Moves the enemy toward the other character in sight when it is between 2.5 and 3 units away, and
 * remembers that character's name. After a failed track it waits one second before trying again;
 * an ongoing track is rechecked every frame.
 */
using UnityEngine;

namespace miritra.doll
{
	public class TrackAction : IAction
	{
		Enemy _enemy;

		float _deltaTime;

		bool _isTrack;

		string _lastTargetPlayerName;

		/// <summary>
		/// Constructor.
		/// </summary>
		public TrackAction()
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
			_isTrack = false;
		}

		GameObject getLastTargetPlayer()
		{
			for(int i = 0; i < _tree.colliderNum; i++)
			{
				GameObject player = _tree.colliders[i].gameObject.transform.parent.gameObject;
				if(_lastTargetPlayerName == player.name)
				{
					return player;
				}
			}

			return null;
		}

		ActionStatus tracking(Vector3 direction)
		{
			// Outside this band, tracking stops and the one-second wait restarts; at distance 3.2,
			// for example, it fails. Because the magnitude is at least 2.5 here, the direction
			// passed on is always normalised.
			if(direction.magnitude >= 2.5f && direction.magnitude <= 3f)
			{
				_player.GetComponent<Enemy>().moveEvenHandler(direction.magnitude > 1f ? direction.normalized : direction, Util.angle2D(direction));
				_isTrack = true;
				return ActionStatus.Success;
			}
			
			_isTrack = false;
			_deltaTime = 0f;
			return ActionStatus.Failure;
		}

		public override ActionStatus OnUpdate()
		{
			if(_enemy.IsShooting || _enemy.IsAttacked)
			{
				return ActionStatus.Failure;
			}

			if(!_isTrack)
			{
				_deltaTime += Time.deltaTime;
				if(_deltaTime <= 1f)
				{
					return ActionStatus.Failure;
				}
			}

			// Runs only when the buffer holds exactly two colliders; with any other count the node
			// fails.
			if(_tree.colliderNum == 2)
			{
				for(int i = 0; i < _tree.colliderNum; i++)
				{
					GameObject player = _tree.colliders[i].gameObject.transform.parent.gameObject;
					
					if(player.name != _player.name)
					{
						Vector3 direction = player.transform.position - _player.transform.position;
						if(tracking(direction) == ActionStatus.Success)
						{
							_lastTargetPlayerName = player.name;
							return ActionStatus.Success;
						}
					}
				}
			}

			return ActionStatus.Failure;
		}
	}
}
