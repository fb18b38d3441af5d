#ifndef _PID_H
#define _PID_H

//	PID调速：PID_KP_DEF PID_KI_DEF PID_KD_DEF (Profile.h)
void	PID_Ctrl (void);

#endif
