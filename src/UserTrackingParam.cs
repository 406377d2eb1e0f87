/// <summary>
/// Player actions that are tracked and that tasks count (the task table's tar_type).
/// </summary>
public enum UserTrackingParam {
	eADD_FRIENED = TaskManager.TARGET_TYPE_ADD_FRD
}
