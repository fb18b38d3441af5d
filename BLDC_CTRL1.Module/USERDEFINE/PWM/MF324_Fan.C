//	MF324 BLDC 主程序（骨架，不含控制算法）
#include	"Profile.h"
#include	"FPPA3.h"

//	PWM输入曲线与输出曲线
{CurveConfig}

bit			OverVoltBit;
bit			UnderVoltBit;
bit			OverCurrentBit;
uint16_t	AdcValue;

//	主任务：初始化、保护判断、调速
void	FPPA0 (void)
{
#if SYS_FREQ == _8MHZ
	.ADJUST_IC	SYSCLK=IHRC/2
#else
	.ADJUST_IC	SYSCLK=IHRC/4
#endif
	IO_Init();
	OverVoltBit = 0;
	UnderVoltBit = 0;
	OverCurrentBit = 0;
{VolFlagConfig}
	while (1)
	{
{AdcConfig}
		if (MotorLockBit || OverCurrentBit{VolJudgeConfig})
		{
			StartBLDCBit = 0;
		}
		else
		{
			//	骨架：PwmInValue 按 PWM_in_curve / PWM_out_curve 查表得到 SB_RPM_Set
			StartBLDCBit = 1;
		}
	}
}

//	FG输出任务
void	FPPA2 (void)
{
{FgConfig}
}

void	Interrupt (void)
{
	pushaf;
	popaf;
}
