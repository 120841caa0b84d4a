/*
 * Config giving a mock trial activity its view provider and info view settings.
 */
using TaskPattern;
using EFMat;

namespace EFMat {

public class MockTrialActivityConfig: EFMatTroActivityConfig
{
    public MockTrialProvider mockTrialProvider;
    public EFMatInfoViewConfig infoViewConfig;
}
}
