public enum ERoleDyn
{
    RoleChange,
}
