/*
 * Command contract with a single execute call.
 */
using UnityEngine;

public interface command
{
    void execute();
}
