		//	电流侦测：AdcValue 为 ISNESE_IN 的ADC结果
		if (AdcValue > OVERCURRENTADCVAL)			OverCurrentBit = 1;
