		//	电压侦测：AdcValue 为 VSNESE_IN 的ADC结果
		if (AdcValue > OVERVOLTAGEADCVAL)			OverVoltBit = 1;
		if (AdcValue < OVERVOLTAGE_RS_ADCVAL)		OverVoltBit = 0;
		if (AdcValue < UNDERVOLTAGEADCVAL)			UnderVoltBit = 1;
		if (AdcValue > UNDERVOLTAGE_RS_ADCVAL)		UnderVoltBit = 0;
