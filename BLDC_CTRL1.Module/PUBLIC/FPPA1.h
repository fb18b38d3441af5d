#ifndef _FPPA1_H
#define _FPPA1_H

//	无感驱动任务 (FPPA1) 的共享变量
extern	bit			StartBLDCBit;
extern	bit			MotorLockBit;
extern	uint16_t	SB_RPM_Set;

#endif
