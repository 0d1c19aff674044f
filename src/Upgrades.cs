// The saved upgrade stages index by this value: keep the order.
public enum Upgrades { WreakingBall, Rammer, JunkRadar, StealthMode, EverlastingBullet, Doubleshot, Armor }
