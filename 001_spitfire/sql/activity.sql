-- Spitfire "Activity" database (patient events). Load with: mariadb activity < activity.sql
SET NAMES utf8mb4;
ALTER DATABASE CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;

-- One row per appointment event; Event_ID -1 = arrival/pre-arrival. Action holds the last action recorded.
CREATE TABLE IF NOT EXISTS AppointmentEvent (
  AppointmentEvent_ID INT NOT NULL AUTO_INCREMENT, Appointment_ID INT, Event_ID INT, Location_ID INT, Action VARCHAR(20),
  PreArrivalTime DATETIME, ArrivalTime DATETIME, DepartTime DATETIME,
  PRIMARY KEY (AppointmentEvent_ID), KEY IX_AppointmentEvent_Appointment (Appointment_ID, Event_ID)
);

DELIMITER $$

DROP PROCEDURE IF EXISTS AppointmentEventUpdate$$
-- Stamps Action (PreArrival, Arrival, Depart) on the event given by id, or on the (Appointment_ID, Event_ID) event, created if missing.
CREATE PROCEDURE AppointmentEventUpdate(IN AppointmentEvent_ID INT, IN Event_ID INT, IN Appointment_ID INT, IN Location_ID INT, IN Action VARCHAR(255))
BEGIN
  DECLARE v_id INT DEFAULT IFNULL(AppointmentEvent_ID, (SELECT e.AppointmentEvent_ID FROM AppointmentEvent e
    WHERE e.Appointment_ID = Appointment_ID AND e.Event_ID = Event_ID ORDER BY e.AppointmentEvent_ID DESC LIMIT 1));
  IF v_id IS NULL AND Appointment_ID IS NOT NULL THEN
    INSERT INTO AppointmentEvent (Appointment_ID, Event_ID, Location_ID) VALUES (Appointment_ID, Event_ID, Location_ID);
    SET v_id = LAST_INSERT_ID();
  END IF;
  UPDATE AppointmentEvent e SET e.Action = Action, e.Location_ID = IFNULL(Location_ID, e.Location_ID),
    e.PreArrivalTime = IF(Action = 'PreArrival', NOW(), e.PreArrivalTime),
    e.ArrivalTime = IF(Action = 'Arrival', NOW(), e.ArrivalTime),
    e.DepartTime = IF(Action = 'Depart', NOW(), e.DepartTime)
  WHERE e.AppointmentEvent_ID = v_id;
END$$

DELIMITER ;
