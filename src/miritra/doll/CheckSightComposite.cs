/*
 * Sequence holding one SightAction. OnUpdate returns Failure as soon as a child fails, otherwise
 * Success. The tree ignores this result and only needs the buffer refresh.
 */
namespace miritra.doll { 
	public class CheckSightComposite : Composite
	{
		public CheckSightComposite() : base()
		{
		}

		/// <summary>
		/// Raises the awake event.
		/// </summary>
		public override void OnAwake(BehaviourTree tree)
		{
			base.OnAwake(tree);
			
			pushAction(new SightAction());
			
			for (int i = 0; i < _lenth; i++)
			{
				actions[i].OnAwake(tree);
			}
		}	
		
		public override ActionStatus OnUpdate()
		{
			for (int i = 0; i < _lenth; i++)
			{
				if(actions[i].OnUpdate() == ActionStatus.Failure)
				{
					return ActionStatus.Failure;
				}
			}
			return ActionStatus.Success;
		}
	}
}
