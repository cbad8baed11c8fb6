/*
 * Holds one RandomWanderPositionAction and runs every child each frame. It returns Success
 * whatever the children report, which fits its place as a first node whose result the tree
 * ignores.
 */
using UnityEngine;

namespace miritra.doll { 
	public class RandomWanderPositionComposite : Composite
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public RandomWanderPositionComposite() : base()
		{
		}

		/// <summary>
		/// Raises the awake event.
		/// </summary>
		/// <param name="tree">Tree.</param>
		public override void OnAwake(BehaviourTree tree)
		{
			base.OnAwake(tree);
			pushAction(new RandomWanderPositionAction());

			//初始化每个节点
			for (int i = 0; i < _lenth; ++i)
			{
				actions[i].OnAwake(tree);
			}
		}	
		
		public override ActionStatus OnUpdate()
		{
			for (int i = 0; i < _lenth; i++)
			{
				actions[i].OnUpdate();
			}
			return ActionStatus.Success;
		}
		
	}
}
