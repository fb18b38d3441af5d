#ifndef _CONSTDEF_H
#define _CONSTDEF_H

//	Profile.h 各选项的取值

//	_ENABLE _DISABLE
#define	_DISABLE			0
#define	_ENABLE				1

//	转向
#define	_CW					0
#define	_CCW				1
#define	_BIDIRECT			2

//	系统频率
#define	_4MHZ				4
#define	_8MHZ				8

//	速度控制模式
#define	_OPENLOOP			0
#define	_CLOSELOOP			1

//	PWM驱动方式
#define	_HIGH_SIDE_PWM		0
#define	_LOW_SIDE_PWM		1

//	PWM极性
#define	_BUFFERED			0
#define	_INVERTED			1

//	反电动势检测方式
#define	_PWM_OFF_DECT		0
#define	_PWM_ON_DECT		1

//	反电动势检测去抖动
#define	ZCP_Dis				0
#define	ZCP_1us				1
#define	ZCP_2us				2
#define	ZCP_4us				3
#define	ZCP_8us				4
#define	ZCP_16us			5

//	限流去抖动
#define	LC_Dis				0
#define	LC_1us				1
#define	LC_2us				2
#define	LC_4us				3
#define	LC_8us				4

//	开回路输出曲线的占空比
#define	PWM_DUTY_0PERCENT(x)	(x)

#endif
