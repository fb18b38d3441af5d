#ifndef _EXTERN_H
#define _EXTERN_H

//	主程序 (FPPA0) 的共享变量
extern	bit			OverVoltBit;
extern	bit			UnderVoltBit;
extern	bit			OverCurrentBit;
extern	uint16_t	AdcValue;

#endif
