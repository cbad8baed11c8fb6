/*
 * Refills the tree's shared collider buffer with colliders within Global.sightDistance whose depth
 * is exactly -2. It fails when at most one is found.
 */
using UnityEngine;

namespace miritra.doll
{
	public class SightAction : IAction
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public SightAction()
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
		}

		public override ActionStatus OnUpdate()
		{
			Vector2 startPoint = new Vector2(_player.transform.position.x, _player.transform.position.y);
			
			// At most five results are stored, because the buffer has five slots.
			_tree.colliderNum = Physics2D.OverlapCircleNonAlloc(startPoint, Global.sightDistance, _tree.colliders, Physics2D.DefaultRaycastLayers, -2f, -2f);
			
			if(_tree.colliderNum <= 1)
			{
				return ActionStatus.Failure;
			}

			return ActionStatus.Success;
		}
	}
}
