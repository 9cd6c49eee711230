/// <summary>
/// Called once a role getter has its role built.
/// </summary>
public delegate void AfterCreateRole(RoleGetter getter);
