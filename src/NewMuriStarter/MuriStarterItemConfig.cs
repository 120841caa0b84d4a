/*
 * Current stimulus text, choices and timings, copied by the item configurator from the active
 * trial item.
 */
namespace NewMuriStarter {
    public class MuriStarterItemConfig {

        public string stimulus;
        public string choiceA;
        public string choiceB;

        public float stimDisplayTime = 2f;
        public float responseTimeOutTime = 7f;
    }
}
