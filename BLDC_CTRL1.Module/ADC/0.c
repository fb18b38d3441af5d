		//	无ADC侦测
