/*
 * Marks which way a message travelled: received or transmitted.
 */
namespace Oblafen.Applications.Terminals {

    public enum Direction {
        Received,
        Transmitted
    }
}
