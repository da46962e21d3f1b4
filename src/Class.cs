/// <summary>
/// Three status enums with fixed integer codes; AuditStatus gives Other -1, and EnumStatus runs 0
/// to 7.
/// </summary>
public enum AuditStatus { Wait = 1, Pass = 2, Deny = 3, Other = -1 }

public enum ApplyingStatus { Normal = 1, UserCancel = 2 ,UserUpdate = 3,AdminCancel = 4,AdminUpdate = 5 }

public enum EnumStatus
{
    新提交 = 0,
    审批中 = 1,
    审批通过 = 2,
    审批拒绝 = 3,
    已审批 = 4,
    完成 = 5,
    已取消 = 6,
    已删除 = 7
}
