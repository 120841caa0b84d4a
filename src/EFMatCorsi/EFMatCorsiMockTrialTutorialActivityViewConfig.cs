using EFMat;

namespace EFMatCorsi
{

   public class EFMatCorsiMockTrialTutorialActivityViewConfig : MockTrialActivityViewConfig 
    {
        /// <summary>
        /// When false, the tutorial ends after the sequence whose id is "simple".
        /// </summary>
        public bool isComplex;
    }
}
