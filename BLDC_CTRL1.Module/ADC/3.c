		//	温度侦测（骨架，Profile.h 未设阈值）
