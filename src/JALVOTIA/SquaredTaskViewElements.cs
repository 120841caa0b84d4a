/*
 * Lets a panel reach the compressed layout object through an interface, backed by an
 * inspector-assigned field on the squared task view elements.
 */
using UnityEngine;

namespace JALVOTIA
{

	public interface ISquaredTaskElements{
		
		public SquaredCompressedLayout SquaredCompressedLayout{get;set;}
		


	}

    public class SquaredTaskViewElements : SolvirelTaskViewElements, ISquaredTaskElements{

		[SerializeField] private SquaredCompressedLayout squaredCompressedLayout;
        public SquaredCompressedLayout SquaredCompressedLayout {get => squaredCompressedLayout; set => squaredCompressedLayout = value;}

      
		
	}
}
