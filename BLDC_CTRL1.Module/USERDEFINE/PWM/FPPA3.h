#ifndef _FPPA3_H
#define _FPPA3_H

//	PWM输入任务 (FPPA3) 的共享变量
extern	uint16_t	PwmInValue;

#endif
