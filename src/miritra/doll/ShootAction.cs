/*
 * Every 0.2 s, when neither shooting nor under attack, takes the first other character in the
 * sight buffer and may aim at it and shoot, with odds set by distance. If that target is an Enemy,
 * this shooter's push vector is recorded on it.
 */
using UnityEngine;

namespace miritra.doll
{
	public class ShootAction : IAction
	{
		Enemy _enemy;

		float _deltaTime;

		/// <summary>
		/// Weights handed to Util.probability. It shoots only on index 0 within 1.5 units, index 1
		/// within 1.5–2, or index 2 within 2–3.
		/// </summary>
		float[] _props = new float[4]{ 70f, 15f, 10f, 5f};

		/// <summary>
		/// Constructor.
		/// </summary>
		public ShootAction()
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
		}

		public override ActionStatus OnUpdate()
		{
			if(_enemy.IsShooting || _enemy.IsAttacked)
			{
				return ActionStatus.Failure;
			}

			_deltaTime += Time.deltaTime;
			if(_deltaTime <= 0.2f)
			{
				return ActionStatus.Failure;
			}
			else
			{
				_deltaTime = 0f;
			}

			for(int i = 0; i < _tree.colliderNum; i++)
			{
				GameObject bePushObj = _tree.colliders[i].gameObject.transform.parent.gameObject;

				if(bePushObj.name != _player.name)
				{
					int pushType = Util.probability(_props);
					
					Vector3 pushDir = bePushObj.transform.position - _player.transform.position;
					float dis = pushDir.magnitude;
					
					if(dis <= 1.5f && pushType == 0 
					   || (dis > 1.5f && dis <= 2f && pushType == 1)
					   || (dis > 2f && dis <= 3f && pushType == 2))
					{
						_enemy.moveEvenHandler(Vector3.zero, Util.angle2D(dis > 1f ? pushDir.normalized : pushDir));
						_enemy.rotateImmediately();
						_enemy.shoot(1);

						if(bePushObj.tag == "Enemy")
						{
							bePushObj.GetComponent<Enemy>().pushAttackedDirection(_player.name, pushDir);
						}

						return ActionStatus.Success;
					}

					// Only the first other character found is considered: a failed roll returns
					// Failure without checking the rest.
					return ActionStatus.Failure;
				}
			}

			return ActionStatus.Success;
		}
	}
}
