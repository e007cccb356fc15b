-- The tables that PTDDataAccess reads. Session start times are real times; wavelet start times are device times.
CREATE TABLE therapy_session (
    patient_id int NOT NULL,
    interaction_id int NOT NULL,
    session_id bigint NOT NULL,
    start_time timestamp NOT NULL,
    duration interval NOT NULL,
    has_waveform boolean NOT NULL,
    PRIMARY KEY (interaction_id, session_id)
);

-- A wavelet is periodic (period_ms and data set) or compressed (duration and value set).
CREATE TABLE wavelet (
    interaction_id int NOT NULL,
    session_id bigint NOT NULL,
    channel int NOT NULL,
    start_time timestamp NOT NULL,
    period_ms int NULL,
    data real[] NULL,
    duration interval NULL,
    value real NULL
);

CREATE TABLE device_setting (
    interaction_id int NOT NULL,
    name text NOT NULL,
    value text NOT NULL,
    PRIMARY KEY (interaction_id, name)
);

CREATE TABLE date_offset (
    patient_id int NOT NULL,
    device_time timestamp NOT NULL,
    date_offset interval NOT NULL,
    PRIMARY KEY (patient_id, device_time)
);
