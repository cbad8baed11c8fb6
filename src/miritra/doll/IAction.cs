using UnityEngine;

namespace miritra.doll
{
	/// <summary>
	/// AI行为节点
	/// </summary>
	public abstract class IAction
	{
		protected BehaviourTree _tree;

		protected GameObject _player;
		
		/// <summary>
		/// 行为方法
		/// </summary>
		/// <returns></returns>
		public abstract ActionStatus OnUpdate();
		
		/// <summary>
		/// 构建方法
		/// </summary>
		protected IAction()
		{

		}

		/// <summary>
		/// 【重载】
		/// </summary>
		/// <param name="tree"></param>
		public virtual void OnAwake(BehaviourTree tree)
		{
			// Every action works on the character that owns the tree.
			_tree = tree;
			_player = tree.gameObject;
		}
	}
}
