#ifndef _FPPA3_H
#define _FPPA3_H

//	按键任务 (FPPA3) 的共享变量
extern	bit		GetKeyBit;
extern	bit		KeyLessBit;

#endif
