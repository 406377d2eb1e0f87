/// <summary>
/// Player actions that are tracked and that tasks count (the task table's tar_type).
/// </summary>
public enum UserTrackingParam {
	eADD_FRIENED = 10
}
