/*
 * Base for composite nodes. OnAwake must run before pushAction, because it creates the action list
 * and records the tree's GameObject. pushAction keeps _lenth equal to the list count, so
 * subclasses loop by it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace miritra.doll { 

	public abstract class Composite
	{
		protected GameObject _player;

		protected List<IAction> actions;

		protected int _lenth;

		/// <summary>
		/// Constructor.
		/// </summary>
		protected Composite()
		{

		}

		public virtual void OnAwake(BehaviourTree tree)
		{
			actions = new List<IAction>();
			_player = tree.gameObject;
		}

		public abstract ActionStatus OnUpdate();

		// 添加节点到复合节点中
		protected void pushAction(IAction action)
		{
			actions.Add(action);
			_lenth ++;
		}

		virtual public void OnExecuteChildren()
		{

		}

		virtual public void OnExecuteChild(int index)
		{

		}

	}
}
