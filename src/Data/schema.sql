-- Tables that Reports.Data reads; scripts/start-postgres loads this file.
CREATE TABLE IF NOT EXISTS debtor (
    debtor_no   text PRIMARY KEY,
    debtor_name text,
    account_no  text,
    price_group text NOT NULL
);

CREATE TABLE IF NOT EXISTS item (
    item_no          text PRIMARY KEY,
    item_type        text,
    statistics_group integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS invoice_head (
    invoice_no       text PRIMARY KEY,
    customer_no      text NOT NULL,
    customer_name    text,
    transaction_date date NOT NULL
);

-- Text lines have no item number.
CREATE TABLE IF NOT EXISTS invoice_line (
    invoice_no       text NOT NULL,
    item_no          text,
    qty              numeric NOT NULL DEFAULT 0,
    line_amount      numeric NOT NULL DEFAULT 0,
    transaction_type text
);

CREATE TABLE IF NOT EXISTS creditmemo_head (
    creditmemo_no    text PRIMARY KEY,
    customer_no      text NOT NULL,
    customer_name    text,
    transaction_date date NOT NULL
);

CREATE TABLE IF NOT EXISTS creditmemo_line (
    creditmemo_no    text NOT NULL,
    item_no          text,
    qty              numeric NOT NULL DEFAULT 0,
    line_amount      numeric NOT NULL DEFAULT 0,
    transaction_type text
);
