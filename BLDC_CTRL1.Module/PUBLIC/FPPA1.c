#include	"Profile.h"
#include	"SensorlessMarco.srt"

bit			StartBLDCBit;
bit			MotorLockBit;
uint16_t	SB_RPM_Set;
uint16_t	FG_CN_SPD;
bit			GetSWFGCycleBit;

//	无感驱动任务（骨架）：StartBLDCBit 置位后按 SB_RPM_Set 运转
void	FPPA1 (void)
{
	StartBLDCBit = 0;
	MotorLockBit = 0;
	GetSWFGCycleBit = 0;
	while (1)
	{
		if (!StartBLDCBit)
		{
			continue;
		}
		SENSORLESS_STEP;
	}
}
