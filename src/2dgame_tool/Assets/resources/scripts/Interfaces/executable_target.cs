/*
 * Contract for targets that check executability and start or end execution.
 */
using UnityEngine;

public interface executable_target
{
    bool checkExecutable();
    void startExecute_Pub();
    void endExecute_Pub();
}
