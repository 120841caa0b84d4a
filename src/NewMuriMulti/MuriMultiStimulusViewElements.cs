/*
 * Scene references for the stimulus view: the focus marker and the left, centre and right slots,
 * which take stimConfigs 0, 1 and 2.
 */
using UnityEngine;
using JALVOTIA.Core;

namespace NewMuriMulti {
  public class MuriMultiStimulusViewElements: CoreStimulusViewElements {
    public Transform foucs;
    public MuriMultiStimulusItemElements stimLeft;
    public MuriMultiStimulusItemElements stimCenter;
    public MuriMultiStimulusItemElements stimRight;
  }
}
