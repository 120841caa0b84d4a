/*
 * Declares no members beyond those of CoreTaskControllerViewElements.
 */
using Common.Language;
using CoreTP;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace NewMuriStarter {
public class MuriStarterTaskControllerViewElements : CoreTaskControllerViewElements {}
}
