public enum PickupType {
	HealthPack,
	Speedup
}
