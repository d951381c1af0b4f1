/*
 * Overrides addon setup with an empty body that skips the base call, so the base setup never runs.
 */
using UnityEngine;
using MasterServerKit;

public class MyGameServer : GameServer {

    protected override void SetupDefaultAddons() {
    }
}
