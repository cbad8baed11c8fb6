/*
 * Sequence holding one EscapeAction. It fails when the action fails and succeeds otherwise, so the
 * tree's Update stops here for as long as an escape runs.
 */
namespace miritra.doll { 
	public class EscapeComposite : Composite
	{
		public EscapeComposite() : base()
		{
		}

		/// <summary>
		/// Raises the awake event.
		/// </summary>
		public override void OnAwake(BehaviourTree tree)
		{
			base.OnAwake(tree);
			
			pushAction(new EscapeAction());
			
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
