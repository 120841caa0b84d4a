/*
 * Arrow item configurator; all of its behaviour comes unchanged from the flanker base
 * configurator.
 */
using UnityEngine;
using EFMatCongruency;

namespace EFMatFlanker
{
    public class EFMatFlankerItemConfiguratorArrows : EFMatFlankerItemConfigurator
    {

    }
}
