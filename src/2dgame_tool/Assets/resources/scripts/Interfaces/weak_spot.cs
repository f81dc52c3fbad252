/*
 * Contract for weak spots that check breaking and publish a break signal.
 */
using UnityEngine;

public partial interface weak_spot
{
    bool check_break();
    void publish_break_signal();
}
