/*
 * Runs an AI character each frame through a fixed list of composite nodes. Awake builds the list
 * and wakes each node with this component. The collider buffer, its count and the wander direction
 * are state the nodes share. Update always runs the first two nodes, then tries the rest in order
 * until one reports Success.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace miritra.doll
{
    /// <summary>
    /// AIController
    /// </summary>
    public class BehaviourTree : MonoBehaviour
    {
        List<Composite> composites;

        int _lenth;
        
		/// <summary>
		/// Buffer of five slots that SightAction refills each frame. Only the first colliderNum
		/// entries are current.
		/// </summary>
		public Collider2D[] colliders;

		public int colliderNum;

		public Vector3 aiWanderDirection {get;set;}

		public string LastTargetPlayerName {get;set;}
		
        void Awake()
        {
			colliders = new Collider2D[5];
			colliderNum = 0;

            composites = new List<Composite>();
            composites.Add(new RandomWanderPositionComposite());
            composites.Add(new CheckSightComposite());
			composites.Add(new EscapeComposite());
            composites.Add(new SightInShootComposite());
            composites.Add(new SightInTrackComposite());
            composites.Add(new SinghtOutWanderComposite());
            
            _lenth = composites.Count;

            for (int i = 0; i < _lenth; i++)
            {
                composites[i].OnAwake(this);
            }
        }

        // Use this for initialization
        void Start()
        {
			
        }

        void Update()
        {
            for (int i = 0; i < _lenth; ++i)
            {
				// Index 0 refreshes the wander direction and index 1 refreshes the sight buffer,
				// so both run every frame and their results are ignored. From index 2 on, list
				// order is priority: an escape Success skips all later nodes.
				if(i <= 1)
				{
					composites[i].OnUpdate();
				}
				else
				{
					if(composites[i].OnUpdate() == ActionStatus.Success)
					{
						break;
					}
				}
            }
        }

		GameObject getLastTargetPlayer()
		{
			for(int i = 0; i < colliderNum; i++)
			{
				GameObject player = colliders[i].gameObject.transform.parent.gameObject;
				if(LastTargetPlayerName == player.name)
				{
					return player;
				}
			}

			return null;
		}
    }
}
