/*
 * Broadcasts the characters just spawned to MMEventManager listeners; Trigger reuses one static
 * instance instead of building a new struct on each call.
 */
using System.Collections.Generic;
using RALNOFEN.Audio;
using MoreMountains.Tools;

namespace GamifiedRunnerTask.Events
{
    public struct RALNOFENPlayerSpawnEvent
    {
        public IEnumerable<MoreMountains.InfiniteRunnerEngine.PlayableCharacter> SpawnedCharacters { get; private set; }

        static RALNOFENPlayerSpawnEvent e;

        public RALNOFENPlayerSpawnEvent(IEnumerable<MoreMountains.InfiniteRunnerEngine.PlayableCharacter> spawnedCharacters)
        {
            SpawnedCharacters = spawnedCharacters;
        }

        public static void Trigger(IEnumerable<MoreMountains.InfiniteRunnerEngine.PlayableCharacter> spawnedCharacters)
        {
            // Only SpawnedCharacters is replaced on the shared static instance before each
            // broadcast.
            e.SpawnedCharacters = spawnedCharacters;
            MoreMountains.Tools.MMEventManager.TriggerEvent(e);
        }
    }
}
