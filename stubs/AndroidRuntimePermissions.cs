// Stand-in for the Android runtime-permissions plug-in: the prompt answers what the start's
// `permiso` command set, Granted until told otherwise.
using UnityEngine;

public static class AndroidRuntimePermissions
{
    public enum Permission { Denied = 0, Granted = 1, ShouldAsk = 2 }

    public static Permission respuesta { get; set; }

    public static Permission RequestPermission(string permission)
    {
        Debug.Log("Permiso pedido: " + permission + " -> " + respuesta);
        return respuesta;
    }
}
