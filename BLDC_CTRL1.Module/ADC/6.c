		//	电流侦测：AdcValue 为 ISNESE_IN 的ADC结果
		if (AdcValue > OVERCURRENTADCVAL)			OverCurrentBit = 1;
		//	温度侦测（骨架，Profile.h 未设阈值）
