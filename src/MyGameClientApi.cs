/*
 * Keeps the base client addons, then adds a ClientAddonBall component to this GameObject and
 * registers it as a Game-type addon.
 */
using UnityEngine;
using MasterServerKit;

public class MyGameClientApi : ClientAPI {

    protected override void SetupDefaultGameClientAddons () {
        base.SetupDefaultGameClientAddons();
        ClientAddonBall clientAddonBall = gameObject.AddComponent<ClientAddonBall>();
        clientAddonBall.RegisterAddon(ClientAddonType.Game);
    }
}
