/*
 * Returns an IEnumerator, so a Unity coroutine can run it with a root and a getter.
 */
using System.Collections;
using UnityEngine;

public delegate IEnumerator RoleFac(GameObject root, RoleGetter getter);
